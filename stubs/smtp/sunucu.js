// Posta sunucusu yerine geçen deneme sunucusu (stand-in): SMTP işini npm'in smtp-server paketi yapar.
// Yalnızca verilen kullanıcı ve parolayı kabul eder, her iletiyi bütünüyle klasöre bir .eml dosyası olarak yazar.
// Kullanım: node stubs/smtp/sunucu.js PORT KULLANICI PAROLA KLASOR
const fs = require('fs');
const path = require('path');
const { SMTPServer } = require('smtp-server');

const [port, kullanici, parola, klasor] = process.argv.slice(2);
let sayac = 0;
const sunucu = new SMTPServer({
  // Mono'nun SmtpClient'ı STARTTLS'ten sonra yalnızca TLS 1.0 önerir.
  minVersion: 'TLSv1',
  ciphers: 'DEFAULT:@SECLEVEL=0',
  onAuth(auth, oturum, geri) {
    if (auth.username === kullanici && auth.password === parola) geri(null, { user: kullanici });
    else geri(new Error('Kullanıcı adı veya parola yanlış'));
  },
  onData(akis, oturum, geri) {
    const parcalar = [];
    akis.on('data', (p) => parcalar.push(p));
    akis.on('end', () => {
      fs.writeFileSync(path.join(klasor, `${Date.now()}-${++sayac}.eml`), Buffer.concat(parcalar));
      geri();
    });
  },
});
sunucu.listen(port, '127.0.0.1', () => console.log('hazir'));
